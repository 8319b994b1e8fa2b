-- Creates the database dbo and the program's user (settings in Server.exe.config).
CREATE DATABASE IF NOT EXISTS dbo;
CREATE USER IF NOT EXISTS 'elvonex'@'127.0.0.1' IDENTIFIED BY 'elvonex';
CREATE USER IF NOT EXISTS 'elvonex'@'localhost' IDENTIFIED BY 'elvonex';
GRANT ALL PRIVILEGES ON dbo.* TO 'elvonex'@'127.0.0.1';
GRANT ALL PRIVILEGES ON dbo.* TO 'elvonex'@'localhost';
